<?php
// Unsubscribe link, uploaded by the program (TrackingDeployer) to the tracking web server. Each e-mail carries
// ".../unsubscribe.php?id=<message GUID>", opened from the footer link (GET) or posted by the mail client's one-click
// unsubscribe (POST, RFC 8058). Either adds the row "UTC date","GUID","IP address","user agent" to
// unsubscribes_log.php beside this script, which the program downloads and reads (TrackingSyncService).
// The log's first line keeps it from being served.
$log = __DIR__ . '/unsubscribes_log.php';
if (!file_exists($log)) {
    file_put_contents($log, "<?php header('HTTP/1.1 404 Not Found'); exit; ?>\n", LOCK_EX);
}
$row = array(gmdate('Y-m-d H:i:s'), $_GET['id'] ?? '', $_SERVER['REMOTE_ADDR'] ?? '', $_SERVER['HTTP_USER_AGENT'] ?? '');
$fields = array_map(function ($value) { return '"' . str_replace(array('"', "\r", "\n"), '', $value) . '"'; }, $row);
file_put_contents($log, implode(',', $fields) . "\n", FILE_APPEND | LOCK_EX);
?>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8"><title>Unsubscribed</title></head>
<body style="font-family: Segoe UI, Arial, sans-serif; text-align: center; padding-top: 60px;">
<h2>You have been unsubscribed.</h2>
<p>You will no longer receive these e-mails.</p>
</body>
</html>
